// Imported by the games and filled by nothing.
namespace DorveViaCommon { }
