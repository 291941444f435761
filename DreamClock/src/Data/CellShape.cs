/*
 * Shapes for digit cells, in outline, filled, upward-gradient and diamond variants.
 */
namespace DreamClock.Data
{
	public enum CellShape
	{
		Circle,
		Square,
		RoundedRect,
		CircleFilled,
		SquareFilled,
		RoundedRectFilled,
		CircleGradientUp,
		SquareGradientUp,
		RoundedRectGradientUp,
		DiamondFilled,
		DiamondGradientUp,		
	}
}
