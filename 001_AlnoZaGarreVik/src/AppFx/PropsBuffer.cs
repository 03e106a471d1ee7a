using AlnoZa.AppFxApi;

namespace AlnoZa.AppFx
{
    /// <summary>Flushes a settings provider: creating one writes the provider's storable values to its file.</summary>
    public class PropsBuffer
    {
        public PropsBuffer(PropsProvider provider)
        {
            provider.Save();
        }
    }
}
