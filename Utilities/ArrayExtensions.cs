namespace Utilities
{
    /// <summary>
    /// Picks random elements, such as one of several sounds.
    /// </summary>
    public static class ArrayExtensions
    {
        public static T Random<T>(this T[] items)
        {
            return items[UnityEngine.Random.Range(0, items.Length)];
        }
    }
}
