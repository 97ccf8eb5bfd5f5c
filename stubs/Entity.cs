// Stand-in for the host framework's Entity: no registry serves it.
using System.Text.Json;
using System.Text.Json.Nodes;

namespace OrchardCore.Entities;

/// <summary>
/// Holds a JSON object of properties, each value stored under the name of its type.
/// </summary>
public class Entity
{
    public JsonObject Properties { get; set; } = [];

    public T GetOrCreate<T>() where T : new()
        => Properties[typeof(T).Name] is JsonNode node ? node.Deserialize<T>() : new T();

    public void Put<T>(T value)
        => Properties[typeof(T).Name] = JsonSerializer.SerializeToNode(value);
}
