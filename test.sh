#!/usr/bin/env bash
# Builds the solution, then runs every test under Xvfb, with a throw-away registry, inside a
# private network namespace where only loopback exists (restore and build happen before).
set -eu
cd "$(dirname "$0")"
dotnet build Security.slnx
export MONO_REGISTRY_PATH="$(mktemp -d)"
unshare -n sh -c 'ip link set lo up && xvfb-run -a dotnet test tests/Tests.csproj --no-build'
