#!/bin/bash
# Builds both programs and the tests, then runs every test under Mono on a virtual display.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build tests/XmlExplorer.Tests -nologo -v q
runner="$HOME/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
status=0
xvfb-run -a mono "$runner" tests/XmlExplorer.Tests/bin/Debug/net48/XmlExplorer.Tests.dll -xml tests/results.xml || status=$?
python3 -c "
import xml.etree.ElementTree as E
a = E.parse('tests/results.xml').getroot().find('assembly')
print(a.get('passed') + ' passed, ' + str(int(a.get('failed')) + int(a.get('errors'))) + ' failed')"
exit $status
