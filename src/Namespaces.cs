// Namespaces that the code imports and nothing fills.
namespace Game.UISystem { }
namespace Game.SocialSystem { }
namespace Game.AudioSystem { }
