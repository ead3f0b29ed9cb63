/// <summary>
/// The concrete entity EntityManager registers and delivers messages to.
/// </summary>
public class GameEntity : BaseEntity
{
}
