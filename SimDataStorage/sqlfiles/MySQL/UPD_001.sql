# UPD_000.sql creates the schema of version 75, nothing to change;
