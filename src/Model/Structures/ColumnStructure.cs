/*
 * Serializable data linking a TableElement with an integer limit on initial cards.
 */
namespace Assets.Scripts.Model.Structures
{
	[System.Serializable]
	public struct ColumnStructure
	{
		public TableElement tablePill;
		public int maxInitialCardInPill;
	}
}
