void SetDebugFunction(void (*f)(const char*)) {}
