/* Stand-in for the Delphi library that DelphiDLL.Load loads: its CrossTalkInit prints the id it got. */
#include <stdio.h>

unsigned int CrossTalkInit(int tempObjectId)
{
    printf("CrossTalkInit: object id %d\n", tempObjectId);
    fflush(stdout);
    return 0;
}
