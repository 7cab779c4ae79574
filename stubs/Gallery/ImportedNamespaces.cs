// Stands in for the gallery framework namespaces that the plug-ins only import (compiled into 003 and 004).
namespace IXVEVO.CUE.Gallery.Data.AssetStorage { }
namespace IXVEVO.CUE.Gallery.Data.AssetFinders { }
namespace IXVEVO.CUE.Gallery.Framework.Data.Transaction { }
namespace IXVEVO.CUE.Gallery.Collections { }
namespace IXVEVO.CUE.Gallery.Loggers { }
namespace IXVEVO.CUE.Gallery.CommonDialogs { }
namespace IXVEVO.CUE.Gallery.Unmanaged { }
