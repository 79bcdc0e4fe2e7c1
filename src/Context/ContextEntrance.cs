namespace com.bribevex.Context
{
    /// <summary>
    /// The entrances the contexts run under: ContextEntranceUtils.Entrance cast to this type, so the
    /// first members keep the values of Common.Entrance.
    /// </summary>
    public enum ContextEntrance
    {
        Game = Common.Entrance.Game,
        EditorBuilder = Common.Entrance.EditorBuilder,
        FightTest,
    }
}
