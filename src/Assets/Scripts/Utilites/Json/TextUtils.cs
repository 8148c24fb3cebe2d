namespace Assets.Scripts.Utilites.Json
{
	public static class TextUtils
	{
		/// <summary>
		/// Number of non-overlapping occurrences of sub in text.
		/// </summary>
		public static int CountSubString(string text, string sub)
		{
			int count = 0;
			int index = text.IndexOf(sub, System.StringComparison.Ordinal);
			while (index >= 0)
			{
				count++;
				index = text.IndexOf(sub, index + sub.Length, System.StringComparison.Ordinal);
			}
			return count;
		}
	}
}
