using Xunit;

public unsafe class ThemeTests
{
    // The two default themes fill the slots, a copy takes all 33, and the colour of a slot
    // comes back as a COLORREF (GetThemeElementColor) and as its 0xAARRGGBB (GetThemeElementRaw).
    public void DefaultThemesAndCopy()
    {
        AdColorTheme menu, speed, copy;
        Module1.ApplyDefaultTheme(&menu);
        Module1.InitializeDefaultTheme(&speed);
        // Raw values are 0xAARRGGBB. GetThemeElementColor gives a COLORREF 0x00BBGGRR with the
        // alpha dropped.
        Assert.Equal(0xFFB0B2BAu, Module1.GetThemeElementRaw(&menu, AdColorTheme.AdThemeElement.kADMenu_SelectedBkgrdColor));
        Assert.Equal(0x33FFFFFFu, Module1.GetThemeElementRaw(&menu, AdColorTheme.AdThemeElement.kADMenu_ControlOuterBorderColor));
        Assert.Equal(0x686868u, Module1.GetThemeElementColor(&speed, AdColorTheme.AdThemeElement.AdElementDefaultTabAreaShadowLight));
        // Both default themes give the caption bar's shadow and the system button frame the same colours.
        Assert.Equal(Module1.GetThemeElementRaw(&menu, AdColorTheme.AdThemeElement.kADMenu_SideBarTextColor),
            Module1.GetThemeElementRaw(&speed, AdColorTheme.AdThemeElement.AdElementDefaultCaptionBarLeftBottomShadow));
        Assert.Equal(0xBF6001u, Module1.GetThemeElementColor(&speed, AdColorTheme.AdThemeElement.AdElementSpeedModelSystemButtonFrame));

        Module1.InitializeDefaultTheme(&copy);
        // Slot 32 is changed first, so the loop below shows that the copy overwrites the last slot
        // too.
        Module1.SetThemeElementColor(&copy, (AdColorTheme.AdThemeElement)32, 0x00030201u);
        // CopyColorTheme returns its destination.
        Assert.True(&copy == Module1.CopyColorTheme(&copy, &menu));
        for (int i = 0; i < 33; i++)
        {
            Assert.Equal(Module1.GetThemeElementRaw(&menu, (AdColorTheme.AdThemeElement)i), Module1.GetThemeElementRaw(&copy, (AdColorTheme.AdThemeElement)i));
        }

        Module1.SetUseHighContrastColor(&copy, true);
        Assert.True(Module1.GetUseHighContrastColor(&copy));
        // Turning on high contrast does not make the theme custom.
        Assert.False(Module1.IsCustomTheme(&copy));
        Module1.SetUseHighContrastColor(&copy, false);
        Assert.False(Module1.GetUseHighContrastColor(&copy));
    }

    // The two forms of SetThemeElementColor: parts with alpha, and a COLORREF (opaque); the last slot
    // (32) is taken, an element outside the 33 slots is refused and reads as 0.
    public void SetThemeElementColorSlots()
    {
        AdColorTheme theme;
        Module1.ApplyDefaultTheme(&theme);
        Assert.True(Module1.SetThemeElementColor(&theme, AdColorTheme.AdThemeElement.kADMenu_ArrowColor, 10, 20, 30, 40));
        // Parts are taken in the order red, green, blue, alpha. So 10, 20, 30, 40 becomes 0x28
        // 0x0A 0x14 0x1E.
        Assert.Equal(0x280A141Eu, Module1.GetThemeElementRaw(&theme, AdColorTheme.AdThemeElement.kADMenu_ArrowColor));
        // The COLORREF puts blue high and red low, with no alpha: 0x1E140A.
        Assert.Equal(0x1E140Au, Module1.GetThemeElementColor(&theme, AdColorTheme.AdThemeElement.kADMenu_ArrowColor));
        Assert.True(Module1.SetThemeElementColor(&theme, (AdColorTheme.AdThemeElement)32, 0x00332211u));
        // COLORREF 0x00332211 reads red 0x11, green 0x22, blue 0x33, and becomes opaque:
        // 0xFF112233.
        Assert.Equal(0xFF112233u, Module1.GetThemeElementRaw(&theme, (AdColorTheme.AdThemeElement)32));
        Assert.Equal(0x332211u, Module1.GetThemeElementColor(&theme, (AdColorTheme.AdThemeElement)32));

        // The snapshot lets the check show that refused writes change nothing. The first 36 ints
        // are compared.
        AdColorTheme before = theme;
        Assert.False(Module1.SetThemeElementColor(&theme, (AdColorTheme.AdThemeElement)33, 1, 2, 3, 4));
        Assert.False(Module1.SetThemeElementColor(&theme, (AdColorTheme.AdThemeElement)(-1), 0x00FFFFFFu));
        Assert.Equal(0u, Module1.GetThemeElementColor(&theme, (AdColorTheme.AdThemeElement)33));
        Assert.Equal(0u, Module1.GetThemeElementRaw(&theme, (AdColorTheme.AdThemeElement)(-1)));
        for (int i = 0; i < 36; i++)
        {
            Assert.Equal(((int*)&before)[i], ((int*)&theme)[i]);
        }
    }
}
