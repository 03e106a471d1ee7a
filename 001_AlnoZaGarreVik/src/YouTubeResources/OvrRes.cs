// The namespace of the overriding texts, which Main.WindowSetup.cs imports. No text is overridden here, so
// it holds no type.
namespace AlnoZa.YouTubeResources.OvrRes
{
}
