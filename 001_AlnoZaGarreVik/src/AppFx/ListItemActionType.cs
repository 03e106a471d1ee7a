namespace AlnoZa.AppFx
{
    /// <summary>
    /// What the user did on a row of a download list.
    /// </summary>
    public enum ListItemActionType
    {
        Click,
        DoubleClick,
        DoubleClickCtrl,
        MouseRightButtonClicked,
        CheckClicked,
        SelectedStateChanged,
        TitleChanged,
        ComboIndexChanged,
        StartButtonClicked,
        PauseButtonClicked,
        StopButtonClicked,
        RemoveButtonClicked,
        FormatButtonClicked,
        PlayButtonClicked,
        OutputFolderButtonClicked,
        LearnMoreButtonClicked,
        CancelOpeningClick
    }
}
