// Stands in for the top-level namespaces of the disc libraries' interop assemblies (hpqasset, hpodai, hpodmpv_mdLib,
// hpodserv) that BackupForm.cs imports and uses nothing from. Compiled into part 004 (an empty namespace does not
// travel in an assembly).
namespace hpqasset { }
namespace hpodai { }
namespace hpodmpv_mdLib { }
namespace hpodserv { }
