namespace TBGFV.DataModel
{
    /// <summary>
    /// A debug grid of board tiles for the board editor.
    /// </summary>
    public class SelectionGrid
    {
        public void Redraw()
        {
        }
    }
}
