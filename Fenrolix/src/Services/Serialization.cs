using Fenrolix.Helpers;

namespace Fenrolix.Services
{
    public static class Serialization
    {
        /// <summary>
        /// Equal when both serialize to the same JSON text.
        /// </summary>
        public static bool CompareSerializingObjectAsync(object first, object second)
        {
            return FenrolixJsonConvert.SerializeObject(first) == FenrolixJsonConvert.SerializeObject(second);
        }
    }
}
