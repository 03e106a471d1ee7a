namespace AlnoZa.AppFx
{
    /// <summary>Texts of the conversion commands.</summary>
    public static class ResMgr
    {
        public static string ErrorNoFilesToConvert => "There are no files to convert.";
    }
}
