namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>The layout of a custom menu.</summary>
    public enum CustomMenuTypes
    {
        Custom,
        ExtCtrlPage,
        Icons,
        IconsSmall,
        ItemsSmall,
        MultiCamera,
        Spreadout,
        TriCaster,
        TwoWayVideoCall
    }
}
