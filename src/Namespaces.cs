// Namespaces that first-commit files import and that hold none of the types those files use.
// An empty declaration is enough for their using directives to compile.
namespace ADVEngine { }
namespace ArkCommand.Gameplay { }
namespace CaltaDex.Adv { }
namespace CaltaDex.ADVEngine.Layer { }
namespace CaltaDex.Backlog { }
namespace CaltaDex.Common { }
namespace CaltaDex.ConfigSystem { }
namespace CaltaDex.Data { }
namespace CaltaDex.DataBase { }
namespace CaltaDex.Debugs { }
namespace CaltaDex.Draw { }
namespace CaltaDex.GameDataStore { }
namespace CaltaDex.Graphic { }
namespace CaltaDex.Json { }
namespace CaltaDex.Logic { }
namespace CaltaDex.MessageWindow { }
namespace CaltaDex.Module { }
namespace CaltaDex.Story { }
namespace CaltaDex.System.Logger { }
namespace CaltaDex.UIParser.UiDataParse { }
namespace CaltaDex.Utility { }
namespace CaltaDex.Utils { }
namespace CaltaDex.Variable { }
namespace CaltaDex.Voice { }
namespace Utility { }
namespace XmlTrans { }
