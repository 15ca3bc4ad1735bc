/*
 * Supplies the hint's crystal price as the number the base translation class formats.
 */
using MyCollection;

namespace ixvito
{
    public class WatchSolutionTranslate : SingleMultipleTranslate
    {
        protected override int value
        {
            get
            {
                return Hint.instance.crystalCost;
            }
        }
    }
}
