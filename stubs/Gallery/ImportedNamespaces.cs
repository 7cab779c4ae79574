// Stands in for the gallery framework namespaces that the plug-ins only import (compiled into the Protect tab).
namespace IXVEVO.CUE.Gallery.Unmanaged { }
