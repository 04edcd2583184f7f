#!/usr/bin/env bash
# Starts the Active Directory/Exchange stand-in: slapd on 127.0.0.1:3899, from a fresh copy of
# seed.ldif each time, after stopping the one this script started before.
set -eu
cd "$(dirname "$0")"
run=/tmp/adexchange-ldap
if [ -f $run/slapd.pid ]; then
  pid=$(cat $run/slapd.pid)
  kill "$pid" 2>/dev/null || true
  while kill -0 "$pid" 2>/dev/null; do sleep 0.2; done
fi
rm -rf $run
mkdir -p $run/data
slapadd -q -f slapd.conf -l seed.ldif
slapd -f slapd.conf -h ldap://127.0.0.1:3899/
for i in $(seq 50); do
  ldapsearch -x -H ldap://127.0.0.1:3899/ -b "" -s base >/dev/null 2>&1 && exit 0
  sleep 0.2
done
echo "the directory stand-in did not answer on 127.0.0.1:3899" >&2
exit 1
