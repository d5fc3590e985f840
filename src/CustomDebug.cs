public static class CustomDebug
{
}
