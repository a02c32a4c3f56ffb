using Xunit;

public unsafe class ThemeTests
{
    public void SetAndGetThemeElementColor()
    {
        AdColorTheme theme;
        Module1.InitializeDefaultTheme(&theme);
        Assert.True(Module1.SetThemeElementColor(&theme, (AdColorTheme.AdThemeElement)5, 10, 20, 30, 255));
        Assert.Equal(10u | 20u << 8 | 30u << 16, Module1.GetThemeElementColor(&theme, (AdColorTheme.AdThemeElement)5));
    }
}
