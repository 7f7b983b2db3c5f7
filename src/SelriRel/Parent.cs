namespace SelriRel
{
    // A holder of data that a viewer opened from it can change: the viewer hands the changed
    // content up with doUpdate.
    public interface Parent
    {
        void doUpdate(byte[] rawData_);
        void refreshScreen();
    }
}
