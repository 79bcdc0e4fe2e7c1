namespace com.bribevex.SDK.UI
{
    /// <summary>
    /// Order and values follow the 50-code blocks of BmpFontConfig.
    /// </summary>
    public enum BmpFontType
    {
        DiaoXueNumber,
        JianNuNumber,
        JiaNuNumber,
        JiaXueNumber,
        NewJinNumber,
        NewPaiMingNumber,
        NewVIPNumber,
        NewYinNumber,
        TeShuDiaoXueNumber,
    }
}
