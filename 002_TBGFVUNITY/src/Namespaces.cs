// Namespaces that exist only because a using directive names them.
namespace TBGFV.Bullets { }
namespace TBGFV.GameCharacters.Objects { }
namespace TBGFV.GameObjects.Input { }
namespace TBGFV.GameObjects.Player { }
namespace TBGFV.GameOverlays { }
namespace TBGFV_UNITY.DataModel { }
namespace TBGFV_UNITY.GameStateManager { }
namespace TBGFV_UNITY.SceneStateManager { }
namespace TBGFV_UNITY.Mono.Animation { }
namespace TBGFV_UNITY.Mono.GameObjects { }
namespace TBGFV_UNITY.Mono.GameObjects.GameBoard { }
namespace TBGFV_UNITY.Mono.GameOverlays { }
namespace TBGFV_UNITY.Mono.Graphics.Notification { }
namespace TBGFV_UNITY.Mono.Graphics.Scene.MainMenu { }
namespace TBGFV_UNITY.Mono.Resource { }
