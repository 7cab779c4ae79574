// Stands in for the video viewer ActiveX wrapper AxVID_VIEWLib, which SearchPlace.cs only imports: the namespace
// alone, compiled into part 002 (an empty namespace does not travel in an assembly).
namespace AxVID_VIEWLib
{
}
