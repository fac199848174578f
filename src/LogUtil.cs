// The logger the rank views alias as Debug (using Debug = LogUtil;); they log nothing through it.
public static class LogUtil
{
}
