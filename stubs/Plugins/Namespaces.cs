// Stand-in for third-party plug-in namespaces that files import but take nothing from
// (DOTween, uLink, SimpleJson, USpeak core, TNet SDK, Anti-Cheat Toolkit roots).
namespace DG.Tweening { }
namespace uLink { }
namespace SimpleJson { }
namespace MoPhoGames.USpeak.Core { }
namespace TNetSdk { }
namespace CodeStage.AntiCheat { }
namespace CodeStage.AntiCheat.Common { }
