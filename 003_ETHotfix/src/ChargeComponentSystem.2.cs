namespace ETHotfix
{
}
