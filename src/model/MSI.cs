/*
 * Plain holder for an installer's product name, version, manufacturer and path.
 */
using System;

namespace Renvivan.BDD.TaskAction.model {
    public class MSI {
        public String productName { get; set; }
        public String productVersion { get; set; }
        public String manufacturer { get; set; }
        public String path { get; set; }
    }
}
