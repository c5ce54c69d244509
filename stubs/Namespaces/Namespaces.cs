// Stand-in for the namespaces of plug-ins that the game's files only import (MasterAudio, PriviNex
// utilities, the Facebook sample): nothing from them is used, so they are declared empty.
namespace DarkTonic.MasterAudio
{
}

namespace PriviNex.Utils
{
}

namespace FacebookSample
{
}
