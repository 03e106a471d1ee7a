using AlnoZa.AppFxApi;

namespace AlnoZa.AppFx
{
    /// <summary>Texts by resource id.</summary>
    public static class RL
    {
        /// <summary>The text stored under the id's name, or the name itself when there is none.</summary>
        public static string GetResString(Defs.RS id)
        {
            return AlnoZa.Resources.CommonData.GetString(id.ToString());
        }
    }
}
