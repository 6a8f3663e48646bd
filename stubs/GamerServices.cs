// Stand-in for XNA's Microsoft.Xna.Framework.GamerServices, its sign-in service, which MonoGame
// does not have. The game only names the namespace in a using and calls nothing in it, so it
// stays empty.
namespace Microsoft.Xna.Framework.GamerServices
{
}
