public interface IDamageReciever
{
	void OnRecieveDamage( int damage );
}
