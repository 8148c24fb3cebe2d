namespace Assets.Scripts.Utilites.Math
{
    public static class MathHelper
    {
        /// <summary>
        /// Picks one of values, each with the chance weight / sum of weights.
        /// </summary>
        public static int BiasedRandom(int[] values, int[] weights)
        {
            var total = 0;
            foreach (var w in weights)
            {
                total += w;
            }
            var roll = UnityEngine.Random.Range(0, total);
            for (var i = 0; i < values.Length; i++)
            {
                roll -= weights[i];
                if (roll < 0)
                {
                    return values[i];
                }
            }
            return values[values.Length - 1];
        }
    }
}
