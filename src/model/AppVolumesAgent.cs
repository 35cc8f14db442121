/*
 * A plain holder for address, port and certificate flag that raises no change events.
 */
namespace Renvivan.BDD.TaskAction.model {
    public class AppVolumesAgent {
        public string Address { get; set; }
        public string Port { get; set; }
        public bool DisableCertificateValidation { get; set; }
    }
}
