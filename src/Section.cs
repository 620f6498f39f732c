/*
 * Lists the class sections A to F, numbered 1 through 6.
 */
namespace torderex.edu.lb
{

	public enum Section
	{
		A = 1,
		B,
		C,
		D,
		E,
		F
	}
}
