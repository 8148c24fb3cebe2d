/*
 * Counts calls and returns true on every (max + 1)th call. Example with max 3: false, false,
 * false, true, then the pattern repeats. With max 0, every call returns true.
 */
namespace Assets.Scripts.Controllers.Game
{
    public class DelayActionController
    {
        private int index;
        private int max = 10000;
        
        public DelayActionController(int max)
        {
            this.max = max;
        }

        public bool ActionAvailable()
        {
            if (index < max)
            {
                index++;
                return false;
            }

            index = 0;
            return true;
        }
    }
}
