/*
 * One value of a DataBag: its bytes for the cloud save, and how it takes the cloud's bytes.
 */
namespace Cloud
{
    public abstract class OverridableData
    {
        public abstract byte[] bytes { get; }

        public abstract void Override(byte[] data, int offset, int length);
    }
}
