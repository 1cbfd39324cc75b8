namespace ETModel
{
    /// <summary>
    /// TimeLimitType of a title's FigureItemConfig: 0 has no limit, 1 lasts TimeLimit seconds, 2
    /// ends with the activity whose id is TimeLimit (as FigureItemConfig.GetTimeLimitValue reads them).
    /// </summary>
    public enum AppellationTimeLimitType
    {
        Non = 0,
        Function = 1,
        Theme = 2,
    }
}
