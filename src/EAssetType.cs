/// <summary>
/// Asset kinds, told apart by the suffix of the asset name (FilePath.GetAssetType). Max is unknown.
/// </summary>
public enum EAssetType
{
    Txt,
    Version,
    UI,
    Music,
    Sound,
    Effect,
    Model,
    Animation,
    Scene,
    Icon,
    Texture,
    Movie,
    Font,
    Lua,
    Atlas,
    Other,
    Max,
}
