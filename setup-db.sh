#!/bin/sh
# Installs and starts MariaDB when needed, then makes the database db_steward anew (run as root).
set -e
dpkg -s mariadb-server >/dev/null 2>&1 || (apt-get update && DEBIAN_FRONTEND=noninteractive apt-get install -y mariadb-server)
service mariadb start
mariadb -e "DROP DATABASE IF EXISTS db_steward; CREATE DATABASE db_steward CHARACTER SET utf8mb4;
CREATE USER IF NOT EXISTS steward@localhost IDENTIFIED BY 'steward'; GRANT ALL ON db_steward.* TO steward@localhost;"
mariadb db_steward < Steward.Repository/db_steward.sql
