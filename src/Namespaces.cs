// The game's own namespaces that scripts import but take nothing from.
namespace Tier { }
namespace Stores { }
namespace Security { }
namespace ShowroomUI { }
namespace Assets.Slots { }
