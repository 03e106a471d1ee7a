namespace AlnoZa.AppFx
{
    /// <summary>
    /// What the program is built from; here its bundled settings.
    /// </summary>
    public class AppController
    {
        public AppController(PropertyManager propMan)
        {
            PropMan = propMan;
        }

        public PropertyManager PropMan { get; }
    }
}
