/// <summary>
/// The reward grids' UIGrid.
/// </summary>
public class UIGridEx : UIGrid
{
}
