#!/usr/bin/env bash
# The test command: a fresh test database loaded from db/, then the build and the tests.
set -e
cd "$(dirname "$0")"
db/setup.sh uid02805a_test fresh
dotnet test tests
