// Namespaces that files name only in `using` directives; nothing is declared in them.
namespace SelbeDor.Configs { }
namespace EvteTix { }
namespace EvteTix.Time { }
namespace CrimsonUI { }
