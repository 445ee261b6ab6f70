using PrinoVex.Office.Params;

namespace PrinoVex.Office.IOffice
{
    public delegate void DelFileEvent(OfficeFile p_objOfficeFile);

    public delegate void DelFolderEvent(OfficeFolder p_objOfficeFolder);

    public delegate void DelProgressPercentage(ProgressUpdateEventArgs p_args);

    /// <summary>
    /// A reader that repairs, saves and previews Office files; the program gets one from the
    /// engine's IOfficeFactory.
    /// </summary>
    public interface IOfficeReader
    {
        event DelFileEvent eventFileFound;

        event DelFolderEvent eventFolderFound;

        event DelProgressPercentage eventProgress;

        bool RepairFile(OfficeParams p_paramOffice);

        bool SaveFile(SaveFileParams p_objSaveParams);

        bool GetFileForPreview(OfficeFile p_objOfficeFile);

        void StopRepair();

        void StopExport();

        void StopPreview();
    }
}
