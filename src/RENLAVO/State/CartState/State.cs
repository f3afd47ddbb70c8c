/*
 * After None come the cart states Idle to Victory; Count is 5, including None.
 */
namespace RENLAVO.State.CartState
{
	public enum State
	{
		None = 0,
		Idle,
		Run,
		Death,
		Victory,
		
		Count
	}
}
