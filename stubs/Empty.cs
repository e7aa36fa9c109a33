// Stand-ins for RSG, DG.Tweening and TheSuperPrefabs: imported by the scripts, nothing called.
namespace RSG { }
namespace DG.Tweening { }
namespace TheSuperPrefabs { }
