// Stand-in for libraries the scripts only import (EasyRoads3D, UniLocationReplacer, Tools): the namespaces alone.
namespace EasyRoads3Dv3 { internal class Marker { } }
namespace UniLocationReplacer { internal class Marker { } }
namespace Tools { internal class Marker { } }
