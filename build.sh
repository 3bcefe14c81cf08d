#!/usr/bin/env bash
# On a clean checkout: installs and starts the database servers, creates the databases from db/ and stubs/,
# builds the whole solution and runs the tests.
set -euo pipefail
cd "$(dirname "$0")"
bash db/setup.sh
dotnet build Sylania.slnx
dotnet test Sylania.slnx --no-build
