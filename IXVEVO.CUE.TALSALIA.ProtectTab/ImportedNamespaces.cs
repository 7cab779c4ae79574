// Namespaces that files of this part only import (SelfTests.cs, SummaryPanel.cs); they hold no type.
namespace IXVEVO.CUE.TALSALIA.ThumbnailControl { }
namespace IXVEVO.CUE.TALSALIA.Selmera { }
namespace IXVEVO.CUE.TALSALIA.Tray { }
namespace IXVEVO.CUE.TALSALIA.Graphics { }
