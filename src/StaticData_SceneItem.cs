/// <summary>
/// Holds one scene row: path, theme, kind string, exit count and a param.
/// </summary>
public class StaticData_SceneItem
{
    public int sceneId;
    public string scenePath;
    public EnumDefine.ENUM_SceneThemeType themeType;
    public string sceneKind;
    public int exitCount;
    public string param1;
}
