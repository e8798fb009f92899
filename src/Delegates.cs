using UnityEngine;

// The game's small callback types.

/// <summary>
/// Click and drag handlers bound through UIMonoBehaviourBase.
/// </summary>
public delegate void VoidDelegate(GameObject go);
public delegate void BoolDelegate(GameObject go, bool state);

/// <summary>
/// UIMonoBehaviourBase.LoadAsset: the loaded object (null when nothing was found).
/// </summary>
public delegate void ResourceLoadFinish(object obj);

/// <summary>
/// ResourceManager.CreateResource: the load id and the parameter of the load.
/// </summary>
public delegate void AssetLoadFinish(int resId, object param);
public delegate void AssetLoadProgress(int resId, object param, float progress);

/// <summary>
/// AssetManager.LoadLocalResource hands ResourceManager the object it loaded.
/// </summary>
public delegate void ObjectLoadFinish(EAssetType type, string name, Object obj, int resId, object param);
public delegate void ObjectLoadProgressEx(EAssetType type, string name, float progress, int resId, object param);

/// <summary>
/// SceneManager.CreateScene.
/// </summary>
public delegate void SceneLoadFinish();
public delegate void ObjectLoadProgress(float progress);

/// <summary>
/// HttpHelpMono: the response body or the error text.
/// </summary>
public delegate void StringGetBack(string s);

/// <summary>
/// MessageBoxUI: true when the player confirmed.
/// </summary>
public delegate void ActionBoolBack(bool ok);

/// <summary>
/// ParabolaMono: the unit the projectile landed on.
/// </summary>
public delegate void HitUnitBack(BUnitbase target);
