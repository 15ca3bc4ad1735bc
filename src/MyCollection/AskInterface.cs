/*
 * End-of-game prompts, each with a sort order, that report whether to skip, wait or show.
 */
namespace MyCollection
{

    [System.Serializable]
    public enum AskState { Skip, Wait, Active }

    public interface IAsk
    {
        int order { get; }
        AskState OnFinishedGame();
    }
}
