using UnityEngine;

namespace tk2dRuntime {
/// <summary>
/// Reports which sprite collections it uses and rebuilds on demand.
/// </summary>
public interface ISpriteCollectionForceBuild {
	// Notifies if this editor uses a specific sprite collection
	bool UsesSpriteCollection(tk2dSpriteCollectionData spriteCollection);
	
	void ForceBuild();
}
}
