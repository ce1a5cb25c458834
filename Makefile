# The MCI window stand-in (stubs/), the program and its tests; run under Mono with the stand-in.
STUBS = $(CURDIR)/stubs/build
XUNIT = $(or $(NUGET_PACKAGES),$(HOME)/.nuget/packages)/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe
DISPLAYED = $(if $(DISPLAY),,xvfb-run -a)

build:
	mkdir -p $(STUBS)
	gcc -shared -fPIC -O2 -Wall -o $(STUBS)/libMSVFW32.so stubs/mciwnd.c -lsndfile
	ln -sf libMSVFW32.so $(STUBS)/libuser32.so
	dotnet build tests -c Release

test: build
	HOME=$$(mktemp -d) LD_LIBRARY_PATH=$(STUBS) xvfb-run -a mono $(XUNIT) tests/bin/Release/net48/PodcastPlayer.Tests.dll -parallel none

run: build
	LD_LIBRARY_PATH=$(STUBS) $(DISPLAYED) mono bin/Release/net48/PodcastPlayer.exe

.PHONY: build test run
