namespace SimDataStorage
{
}
