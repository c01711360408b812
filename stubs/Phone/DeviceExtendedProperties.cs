// Stand-in for the phone's Microsoft.Phone.Info.DeviceExtendedProperties, so that the ad client
// compiles and runs off the phone: a plain device with a fixed name and unique id.
namespace Microsoft.Phone.Info
{
    public static class DeviceExtendedProperties
    {
        public static object GetValue(string propertyName)
        {
            if (propertyName == "DeviceUniqueId")
                return new byte[] { 0x01, 0x23, 0x45, 0x67, 0x89, 0xAB, 0xCD, 0xEF, 0x10, 0x32, 0x54, 0x76, 0x98, 0xBA, 0xDC, 0xFE, 0x00, 0x11, 0x22, 0x33 };
            if (propertyName == "DeviceName")
                return "Emulator";
            return null;
        }
    }
}
