/// <summary>
/// Placeholder for per-section analytics; SectionsSpawner only declares a field of this type.
/// </summary>
public class SectionsAnalytic
{
}
