// Namespaces that files import but use nothing from.
namespace RalraTo.Logging.GUI { }
namespace RalraTo.Popup { }
namespace RalraTo.Localization { }
namespace RalraTo.Bundle { }
