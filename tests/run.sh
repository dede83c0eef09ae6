#!/usr/bin/env bash
# Sets up the databases of App.config's connection strings on the local MariaDB/MySQL server (as
# root over its socket) from src/Database and the sample in stubs/, then runs the tests.
set -euo pipefail
cd "$(dirname "$0")/.."
mysql -uroot <<'SQL'
CREATE DATABASE IF NOT EXISTS syrotec;
CREATE DATABASE IF NOT EXISTS syrotec_1;
CREATE DATABASE IF NOT EXISTS syrotec_old;
CREATE USER IF NOT EXISTS 'weltabex'@'%' IDENTIFIED BY 'weltabex';
GRANT ALL ON syrotec.* TO 'weltabex'@'%';
GRANT ALL ON syrotec_1.* TO 'weltabex'@'%';
GRANT ALL ON syrotec_old.* TO 'weltabex'@'%';
SQL
mysql -uroot syrotec < src/Database/syrotec.sql
mysql -uroot syrotec < stubs/sample_syrotec.sql
mysql -uroot syrotec_old < src/Database/syrotec.sql
mysql -uroot syrotec_old < stubs/sample_syrotec.sql
mysql -uroot syrotec_1 < src/Database/syrotec_xxx.sql
mysql -uroot syrotec_1 < stubs/sample_syrotec_1.sql
dotnet test tests/WeltaBex.Tests
