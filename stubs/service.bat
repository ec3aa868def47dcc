#!/bin/sh
# Stand-in for service.bat, which starts and stops the PSP Shuffle indexing service (a Windows service
# that this project does not hold). The build places it beside PSPShuffle.exe; it reports the request it got.
echo "PSP Shuffle indexing service: $1"
