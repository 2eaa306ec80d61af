/// <summary>
/// Data
/// </summary>
public class Data
{
    /// <summary>
    /// Prefix for every save tag; subclasses can change it to keep their tags apart.
    /// </summary>
    protected string _classId = "data";

    protected virtual string CreateId(string id)
    {
        // For example, id "count" with the default prefix becomes "data_count".
        return string.Format("{0}_{1}", _classId, id);
    }

    // ES2読込
    protected virtual T GetVars<T>(ES2Reader reader, string id, T def)
    {
        string fullId = CreateId(id);
        
        // A missing tag falls back to def, so a save written before a field existed still loads.
        if (reader.TagExists(fullId)) {
            return reader.Read<T>(fullId);
        }
        
        return def;
    }

    // ES2保存
    protected virtual void SetVars<T>(ES2Writer writer, string id, T param)
    {
        string fullId = CreateId(id);
        writer.Write<T>(param, fullId);
    }
    
    // 起動時データ取得
    public virtual void Load(ES2Reader reader)
    {
    }
    
    // 各データ保存
    public virtual void Save(ES2Writer writer)
    {
    }
}
