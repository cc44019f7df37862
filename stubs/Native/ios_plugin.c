// Stand-in for the app's native iOS plug-in (its Objective-C alert and Game Center calls; not built here).
#include <stdio.h>

void ext_ShowAlert(const char *type)
{
	printf("iOS alert: %s\n", type);
	fflush(stdout);
}

void ext_LaunchGameCenter(void)
{
	printf("iOS: open the Game Center app\n");
	fflush(stdout);
}
