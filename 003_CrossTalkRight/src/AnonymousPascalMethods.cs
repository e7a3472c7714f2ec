namespace CrossTalkRight
{
}
