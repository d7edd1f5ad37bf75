// Stand-in for namespaces that src/ only imports and never uses (Soomla, Soomla.Store, PlayFab.ClientModels, JsonFx.Json,
// GooglePlayGames, GooglePlayGames.BasicApi), written for this project: empty declarations so the using directives compile.
namespace Soomla.Store { class Unused { } }
namespace PlayFab.ClientModels { class Unused { } }
namespace JsonFx.Json { class Unused { } }
namespace GooglePlayGames.BasicApi { class Unused { } }
