/*
 * Three vertex indices forming one triangle; PolygonSolver adds them in ascending order.
 */
namespace Cydelor
{
	public struct Tri
	{
		public int a;
		public int b;
		public int c;

		public Tri(int a, int b, int c)
		{
			this.a = a;
			this.b = b;
			this.c = c;
		}
	}
}
