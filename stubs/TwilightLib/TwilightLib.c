/* Stand-in of the TwilightLib debug library (not the real library): it keeps the debug callback that the C# side
   registers, and the library's own debug text goes to that callback. */
#include <stddef.h>

typedef void (*DebugFunction)(const char*);

static DebugFunction s_debugFunction = NULL;

void SetDebugFunction(DebugFunction function)
{
	s_debugFunction = function;
}

/* The library's debug output: returns 1 when a registered callback took the text, 0 when there is none. */
int DebugPrint(const char* text)
{
	if (s_debugFunction == NULL)
		return 0;
	s_debugFunction(text);
	return 1;
}
