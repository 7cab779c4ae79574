// The namespace that AssignPlace.cs only imports.
namespace IXVEVO.CUE.TALSALIA.Msg
{
}
