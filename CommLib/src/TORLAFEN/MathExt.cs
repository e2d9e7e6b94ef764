/*
 * Greatest common divisor by Euclid's remainder loop, for two integers or folded across a list.
 */
namespace TORLAFEN
{
	public static class MathExt
	{
		//Euclids method - find greatest common divisor
		public static int GCD(int a, int b)
		{
			// Equal inputs return at once, so GCD(0, 0) is 0. Otherwise the larger value goes into
			// a: GCD(12, 18) swaps to 18, 12, then 18 % 12 = 6 and 12 % 6 = 0, giving 6.
			if (a == b)
				return a;

			int quotient = 0;

			if(a < b)
			{
				int temp = a;
				a = b;
				b = temp;
			}
			if (b == 0)
				return a;
			do
			{
				quotient = a % b;
				a = b;
				b = quotient;
			} while (quotient > 0);

			return a;
		}

		public static int GCD(params int[] values)
		{
			// Folds from the left, so a single value returns itself and an empty array throws
			// IndexOutOfRangeException.
			int ret = values[0];
			for (int i = 1; i < values.Length; i++)
			{
				ret = GCD(ret, values[i]);
			}
			return ret;
		}
	}
}
