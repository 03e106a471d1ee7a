namespace AlnoZa.AppFx
{
    /// <summary>Registers settings that are kept across runs, each with its default.</summary>
    public interface IPropsSaveToHelper
    {
        /// <summary>Makes the key storable; a key with no value yet gets the default.</summary>
        void addStorableValue(string key, object defaultValue);
    }
}
