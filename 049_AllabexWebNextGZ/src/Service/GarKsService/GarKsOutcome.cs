/*
 * Generic reply envelope for GarKs calls: a success flag, message, version and a payload typed per
 * call.
 */
namespace Allabex.WebNext.GZ.Service.GarKsService
{
    public class GarKsOutcome<T>
    {
        public bool success { get; set; }

        public string message { get; set; }

        public string version { get; set; }

        public T data { get; set; }
    }
}
