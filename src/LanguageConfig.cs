using System.Collections.Generic;

/// <summary>
/// One row of LanguageConfig: a text in simplified Chinese, traditional Chinese and English. Rows
/// with an Id of 10000 and up also translate prefab labels whose text equals Cn.
/// </summary>
public class LanguageConfig
{
    public int Id;
    public string Cn;
    public string Cn_hk;
    public string En;
}

public class LanguageConfigTable
{
    public List<LanguageConfig> Data;
}
