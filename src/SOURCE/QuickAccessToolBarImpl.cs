/// <summary>
/// Parameterless, void-returning delegate type, named for updating the application title.
/// </summary>
internal delegate void UpdateApplicationTitleDelegate();
