/*
 * Core game enumerations for tokens, bubbles, bubble states, events, backgrounds, skins, modes,
 * payments, mini-games and ambient sounds. None of them sets explicit values, so each member's
 * number is its position counted from 0. Inserting or reordering members therefore changes the
 * numbers of every later member.
 */
namespace ixvito
{
    // ********** Token *********************

    public enum ETokenType
    {
        Blast,
        SuperBlast,
        Bomb,
        HLaser,
        VLaser,
        Snow,
        Magma,
    }

    // ********** Anchor ********************

    public enum EUiParticle
    {
        Score,
        QuickScore,
    }

    // ********** Bubble ********************

    public enum EBubbleType
    {
        Blast,
        Wall,
        Rebound,
        Ghost,
        SuperBlast,
        Stone,
        Glass,
        Bomb,
        HLaser,
        VLaser,
        Virus,
        Treasure,
        Snow,
        Magma,
        LShield,
        TShield,
        RShield,
        BShield,
        LBreath,
        TBreath,
        RBreath,
        BBreath
    }

    /// <summary>
    /// None is 0, so an unset state field reads as None.
    /// </summary>
    public enum EBubbleStateType
    {
        None,
        Frozen,
    }

    public enum EEventName
    {
        None,
        Halloween,
        Christmas
    }

    public enum EBackgroundName
    {
        Grassy,
        Desert,
        Snow,
        FlappyBubble,
        BubbleShooter,
        BubbleSlicer,
        WhacABubble,
        BubbleJump,
        BubbleWanted,
        Forest,
        UnderWater,
        Ladder,
        Halloween,
    }

    // ****** Skin ********

    public enum ESkinName
    {
        None,
        Constructor,
        TurbanPink, TurbanBlue,
        Casino,
        SushiTentacle, SushiSalmon,
        Mummy,
        Vampire,
        Cat,
        Pics,
        MadMax,
        Axolot,
        Flower,
        Flying,
        Acorn,
        Mushroom,
        Girl,
        Unicorn,
        Serious,
        SeriousGirl,
        Thug,
        Shy,
        Lion,
        Cold,
        Mister,
        Cactus,
        PresentGirl,
        OutRider,
        Elephant, Elvis,
        Dragon,
        Sherif, Policeman,
        ThreeEyes, OneEye,
        Koala,
        Bunny,
        Panda,
        Pineapple,
        Pig,
        Dog,
        Giraffe,
        Chef,
        Hammer,
        Astro,
        Astronot,
        Adventurer,
        Amphibian,
        Mech,
        FakeNose,
        RatBubble,
        Frankenstein,
        Pumpkin,
        BatBubble,
        Witch,
        DarkUnicorn
    }

    public enum ESkinAnchor
    {
        Body,
        Eyes,
        Out,
    }

    public enum ESkinDepth
    {
        Front,
        BetweenEyesAndBody,
        Back,
    }

    // *******

    public enum EGameMode
    {
        Challenge,
        Arcade,
        MiniGame,
        Shop,
        BonusStage,
        World
    }

    public enum EPaymentType
    {
        Coins,
        Video,
        ChallengeLocked,
        MiniGameLocked,
        DiscoveryLocked,
        Crystals,
    }

    public enum EMiniGame
    {
        FlappyBubble,
        ShootThemUp,
        FruitSlicer,
        Whac_a_Mole,
        Jumper,
        Ladder,
    }

    public enum EAmbientSound
    {
        Canyon,
        Jungle,
        Night,
        Water,
        Spring,
        MiniGame,
        Halloween,
    }
}
