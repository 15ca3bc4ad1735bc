/*
 * Fills a board of the given size with bubbles. The world specs set a total count, each mecanic
 * draws an occurrence ratio, and the total is split between the world's blast entry and its
 * mecanics. Mecanic bubbles are placed first, in list order, and blast bubbles last, so
 * positioning rules that look at placed bubbles see the earlier mecanics.
 */
using CustomTools;

namespace ixvito
{
    public static class LevelGenerator
    {
        public static DLevel GetLevel(Vector2i gridSize, WorldEntry world, RandomGenerator rand)
        {
            rand.InitAvailables(gridSize);

            DLevel level = new DLevel();
            level.Width = gridSize.x;
            level.Height = gridSize.y;

            level.Bubbles.Clear();

            int bubbleCount = world.specs.GetBubbleCount(gridSize, rand);

            for (int i = 0; i < world.mecanics.Count; ++i)
            {
                world.mecanics[i].RandomOccurence(rand);
            }

            float totalOccurenceFromMecanics = 0f;
            for (int i = 0; i < world.mecanics.Count; ++i)
            {
                totalOccurenceFromMecanics += world.mecanics[i].occurenceRatio;
            }
            world.blast.RandomOccurence(rand);


            // The share no mecanic claims goes to blast bubbles. Example: mecanic ratios 0.2 and
            // 0.3 (total 0.5), blast 0.4 and 20 bubbles give free space 0.5 × 0.6 = 0.3. Blast
            // then gets (int)(20 × 0.7) = 14, and the other 6 split as 0.4 and 0.6 into 2 and 3
            // after truncation, so 19 bubbles are placed. A mecanic total of 1 or more leaves no
            // free space.
            float occurenceFreeSpace = totalOccurenceFromMecanics < 1f ? (1f - totalOccurenceFromMecanics) * (1f - world.blast.occurenceRatio) : 0f;
            int blastBubbleCount = (int)(bubbleCount * (world.blast.occurenceRatio + occurenceFreeSpace));
            int otherBubbleCount = bubbleCount - blastBubbleCount;

            for (int i = 0; i < world.mecanics.Count; ++i)
            {
                MecanicEntry mecanic = world.mecanics[i];
                float normalizeOccurence = mecanic.GetNormalizeRatio(totalOccurenceFromMecanics);
                int mecanicCount = (int)(otherBubbleCount * normalizeOccurence);

                // A mecanic marked atLeastOne whose count truncates to zero still gets one bubble,
                // taken from the blast count.
                if (mecanicCount == 0 && mecanic.atLeastOne && normalizeOccurence > 0f && blastBubbleCount > 0) //At least one of thoses
                {
                    mecanicCount = 1;
                    blastBubbleCount -= 1;
                }

                for (int j = 0; j < mecanicCount; ++j)
                {
                    DBubble bubble = mecanic.GetBubble(level, rand);
                    level.Bubbles.Add(bubble);
                }
            }


            for (int i = 0; i < blastBubbleCount; ++i)
            {
                // Blast placement stops early once rand.availables reaches zero.
                if (rand.availables == 0)
                {
                    break;
                }
                DBubble bubble = world.blast.GetBubble(level, rand);
                level.Bubbles.Add(bubble);
            }
            

            return level;
        }
    }
}
