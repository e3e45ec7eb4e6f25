// Stand-in for the host's MediaPortal.GUI.Library.ISetupForm: the part of a plug-in that the host's configuration opens.
namespace MediaPortal.GUI.Library
{
    public interface ISetupForm
    {
        void ShowPlugin();
    }
}
