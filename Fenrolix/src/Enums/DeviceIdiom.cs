/*
 * Device kind names held as static fields, not constants, so they stay assignable.
 */
namespace Fenrolix.Enums
{
    public class DeviceIdiom
    {
        public static string Tablet = "Tablet";
        public static string Phone = "Phone";
    }
}
