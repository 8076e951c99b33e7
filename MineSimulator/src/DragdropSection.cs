namespace MineSimulator
{
    /// <summary>
    /// A section row dragged within a planning list.
    /// </summary>
    public class DragdropSection
    {
        public int Row;

        public DragdropSection(int row)
        {
            Row = row;
        }
    }
}
