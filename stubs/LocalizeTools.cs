// Replacement for the Localize Tools asset (outside code that can't be had): only the chosen language, counted from 1.
public static class LocalizeTools
{
    public static int LanguageInt = 1;
}
